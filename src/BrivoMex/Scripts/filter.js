// Column filter of the monitoring plan grids: a header cell with class "filter" lists its column's values from
// Service1.svc; the choice is kept as {"DataCollection":[{"ColumnName":..,"SelectedValue":[..]}]} in hndSelectedValue
// and the Refresh button shows the filtered grid.
window.addEventListener('load', function () {
    var hidden = document.getElementById('hndSelectedValue'), refresh = document.getElementById('Refresh');
    if (!hidden || !refresh) return;
    [].forEach.call(document.querySelectorAll('th.filter, th.filterExist'), function (th) {
        var column = th.getAttribute('alt');
        if (column) th.onclick = function () { show(th, column); };
    });

    function show(th, column) {
        var old = document.getElementById('filterBox');
        if (old) old.parentNode.removeChild(old);
        var xhr = new XMLHttpRequest();
        xhr.open('GET', 'Service1.svc/data?ColumnName=' + encodeURIComponent(column) + '&AlreadySelectedValue=' + encodeURIComponent(hidden.value));
        xhr.onload = function () {
            var data = hidden.value ? JSON.parse(hidden.value) : { DataCollection: [] };
            var current = data.DataCollection.filter(function (c) { return c.ColumnName == column; })[0];
            var chosen = current ? current.SelectedValue : [];
            var box = document.createElement('div'), at = th.getBoundingClientRect();
            box.id = 'filterBox';
            box.style.left = (at.left + window.pageXOffset) + 'px';
            box.style.top = (at.bottom + window.pageYOffset) + 'px';
            JSON.parse(xhr.responseText).forEach(function (v) {
                var label = document.createElement('label'), check = document.createElement('input');
                check.type = 'checkbox';
                check.value = v.Id;
                check.checked = chosen.indexOf(v.Id) >= 0;
                label.appendChild(check);
                label.appendChild(document.createTextNode(' ' + v.Value));
                box.appendChild(label);
            });
            var apply = document.createElement('button');
            apply.type = 'button';
            apply.textContent = 'Apply';
            apply.onclick = function () {
                var values = [].map.call(box.querySelectorAll('input:checked'), function (c) { return c.value; });
                data.DataCollection = data.DataCollection.filter(function (c) { return c.ColumnName != column; });
                if (values.length) data.DataCollection.push({ ColumnName: column, SelectedValue: values });
                hidden.value = data.DataCollection.length ? JSON.stringify(data) : '';
                refresh.click();
            };
            box.appendChild(apply);
            document.body.appendChild(box);
        };
        xhr.send();
    }
});
